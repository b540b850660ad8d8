-- 留言本数据库结构：启动时若数据库文件不存在，由此创建
Create Table Content (
	ID INTEGER Primary Key AutoIncrement,
	UserName VARCHAR(50) Not Null,
	Face VARCHAR(10),
	Sex INTEGER,
	Ip VARCHAR(20),
	QQ VARCHAR(20),
	HomePage VARCHAR(50),
	Email VARCHAR(50),
	AddTime DATETIME,
	Content TEXT,
	IsHidden BOOLEAN Not Null Default 0,
	IsReplyed BOOLEAN Not Null Default 0,
	ReplyTime DATETIME,
	ReplyContent TEXT
);
Create Table [PassWord] ([PassWord] VARCHAR(10) Not Null);
-- 管理员初始密码
Insert Into [PassWord] Values ('admin');
